-- EvreTix 数据库(SQLite),make 在 EvreTix.db 不存在时由此创建
drop table if exists ZL_Manager;
drop table if exists ZL_Role;
drop table if exists ZL_Model;
drop table if exists ZL_Pub;
drop table if exists ZL_Node;
drop table if exists ZL_Pub_Message;
create table ZL_Manager (AdminID integer primary key, AdminName text, AdminPassword text, RoleList text);
create table ZL_Role (RoleID integer primary key, RoleName text, PowerInfo text);
create table ZL_Model (ModelID integer primary key, ModelName text, TableName text);
create table ZL_Pub (PubID integer primary key, PubName text, PubModelID integer, PubTableName text, PubIsDel integer default 0);
create table ZL_Node (NodeID integer primary key, NodeName text);
create table ZL_Pub_Message (ID integer primary key, ParentID integer default 0, PubTitle text, PubStart integer default 0);
-- 管理员 admin,密码 admin888(大写MD5)
insert into ZL_Manager values (1, 'admin', '7FEF6171469E80D32C0559F88B377245', ',1,');
insert into ZL_Role values (1, '超级管理员', '');
insert into ZL_Role values (2, '留言管理员', ',ZL_Pub_Message,');
insert into ZL_Model values (1, '留言模型', 'ZL_Pub_Message');
insert into ZL_Pub values (1, '留言', 1, 'ZL_Pub_Message', 0);
insert into ZL_Node values (1, '留言板');
